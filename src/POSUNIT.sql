-- The printer port of each printer point (BAS_PT) on each station (POS_ID).
CREATE TABLE IF NOT EXISTS POSUNIT (
    BAS_PT VARCHAR(20) NOT NULL,
    POS_ID VARCHAR(10) NOT NULL,
    PORT VARCHAR(100) NOT NULL,
    PRIMARY KEY (BAS_PT, POS_ID)
);
